call proad_add(:a, :r)
